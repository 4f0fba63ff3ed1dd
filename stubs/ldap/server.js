// Stand-in for the Active Directory server that the AD and domain logins use. A small LDAP server on
// ldapjs: users come from users.json beside this file; a bind checks the password and refuses a
// disabled account (userAccountControl bit 2); a search, allowed after a successful bind, answers with the entries
// under its base that match its filter. ldapjs cannot evaluate AD's bitwise-AND matching rule, so this
// server evaluates filters itself and applies that rule.
// Usage: node stubs/ldap/server.js PORT   (listens on 127.0.0.1)
const ldap = require('ldapjs')
const users = require('./users.json')

const BITWISE_AND = '1.2.840.113556.1.4.803'
const ACCOUNTDISABLE = 2

// A bind name is the account name or the user principal name.
function findUser (name) {
  const text = String(name).toLowerCase()
  return users.find(user => user.sAMAccountName.toLowerCase() === text || user.userPrincipalName.toLowerCase() === text)
}

function attributesOf (user) {
  const attributes = Object.assign({}, user)
  delete attributes.dn
  delete attributes.password
  attributes.userAccountControl = String(user.userAccountControl)
  return attributes
}

function matches (filter, attributes) {
  switch (filter.type) {
    case 'and': return filter.filters.every(part => matches(part, attributes))
    case 'or': return filter.filters.some(part => matches(part, attributes))
    case 'not': return !matches(filter.filter, attributes)
    case 'ext': {
      if (filter.rule !== BITWISE_AND) return false
      const flags = Number(filter.value)
      return (Number(attributes[filter.matchType]) & flags) === flags
    }
    default: return filter.matches(attributes)
  }
}

function inScope (base, scope, entryDN) {
  if (scope === 'base') return base.equals(entryDN)
  if (scope === 'one') return base.equals(entryDN.parent())
  return base.equals(entryDN) || base.parentOf(entryDN)
}

const server = ldap.createServer({ strictDN: false })

// Connections whose last bind succeeded. ldapjs records only binds to a DN, and these names are not DNs.
const boundConnections = new WeakSet()

server.bind('', (req, res, next) => {
  boundConnections.delete(req.connection)
  const user = findUser(req.dn)
  if (!user || user.password !== req.credentials || (user.userAccountControl & ACCOUNTDISABLE)) {
    return next(new ldap.InvalidCredentialsError())
  }
  boundConnections.add(req.connection)
  res.end()
})

server.search('', (req, res, next) => {
  if (!boundConnections.has(req.connection)) return next(new ldap.InsufficientAccessRightsError())
  for (const user of users) {
    const attributes = attributesOf(user)
    if (inScope(req.dn, req.scope, ldap.parseDN(user.dn)) && matches(req.filter, attributes)) {
      res.send({ dn: user.dn, attributes })
    }
  }
  res.end()
  return next()
})

server.listen(Number(process.argv[2]), '127.0.0.1', () => console.log('directory stand-in listening on ' + server.url))
